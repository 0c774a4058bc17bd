/*
 * Error codes for a failed Start, the start/stop contract, and the handler type for newly changed
 * snapshots.
 */
namespace pcar2
{
    public enum ErrorState
    {
        NoError = 0,
        RegistryOpenKeyFail = 1,
        GameNotInstall = 2,
        GameNotRunning = 3,
        FileNotExist = 4
    }

    public interface IPCars2GameState
    {
        bool Start();
        void Stop();
    }

    public delegate void NewGameStateHandler(GameStates gs);
}
