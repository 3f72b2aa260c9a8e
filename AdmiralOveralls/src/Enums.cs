/*
 * Shared enums: four facing directions used by enemy movement, and the overall game phases.
 */
namespace Admiral_Overalls
{
    public enum Facing
    {
        Up,
        Right,
        Down,
        Left
    }

    public enum GameState
    {
        Intro,
        MenuScreen,
        Overworld,
        InGame,
        WonGame
    }
}
