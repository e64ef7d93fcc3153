namespace Assets.Scripts.Game
{
    /// <summary>
    /// Function ids (rows of LevelUp.FuncTmpls) that callers pass to FuncOpenManager. Sits in
    /// Assets.Scripts.Game because its callers (Manager and Moudles.Plunder) share no Template using.
    /// </summary>
    public class FunctionOpenTemplate
    {
        public static class FunctionOpenType
        {
            public const int TREASURE_HERO = 12;
        }

        public static class FunctionOpen
        {
            public const int PLUNDER_COMPOUND = 13;
            public const int PLUNDER_ONEKEY = 14;
        }
    }
}
