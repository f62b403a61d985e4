using System.Collections.Generic;

namespace test.GameInformation
{
    /// <summary>
    /// One scene file as GamePlayScreen.parseScenes reads it. The name is the scene's key in
    /// GamePlayScreen's scene table.
    /// </summary>
    public class Scene
    {
        public string BG { get; private set; }
        public string Portrait { get; private set; }
        public List<string> Dialogue { get; private set; }
        public List<string> Choice { get; private set; }
        public string Attribute { get; private set; }
        public List<string> Fork { get; private set; }
        public string Next { get; private set; }

        public Scene(string name, string bg, string portrait, List<string> dialogue, List<string> choice, string attribute, List<string> fork, string next)
        {
            BG = bg;
            Portrait = portrait;
            Dialogue = dialogue;
            Choice = choice;
            Attribute = attribute;
            Fork = fork;
            Next = next;
        }
    }
}
