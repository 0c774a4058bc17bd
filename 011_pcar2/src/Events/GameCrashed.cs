/*
 * Wraps the CarDamage handed to GameCrashed subscribers when a crash state starts or clears.
 */
namespace pcar2.Events
{
    public delegate void GameCrashedHandle(GameCrashedEventArgs e);

    public class GameCrashedEventArgs
    {
        public Nodes.CarDamage cd;

        public GameCrashedEventArgs(Nodes.CarDamage cdState)
        {
            cd = cdState;
        }
    }
}
