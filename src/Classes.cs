/// <summary>
/// What a lock or an UnlockAll button asks GameController to open, and for how many coins.
/// </summary>
public static class Classes
{
    public class UnlockLevelClass
    {
        public GameController.GameModes mode;
        public string worldId;
        public int level;
        public int price;
    }

    public class UnlockWorldClass
    {
        public GameController.GameModes mode;
        public string worldId;
        public int[] levels;
        public int price;
    }
}
