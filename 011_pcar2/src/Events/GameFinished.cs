/*
 * Signature of the argument-less event raised once when a race finishes.
 */
namespace pcar2.Events
{
    public delegate void GameFinishedHandler();
}
