/*
 * Wraps the CarState handed to GameBraked subscribers when braking starts or stops.
 */
namespace pcar2.Events
{
    public delegate void GameBrakedHandler(GameBrakedEventArgs e);

    public class GameBrakedEventArgs
    {
        public Nodes.CarState CarState;

        public GameBrakedEventArgs(Nodes.CarState cs)
        {
            CarState = cs;
        }
    }
}
