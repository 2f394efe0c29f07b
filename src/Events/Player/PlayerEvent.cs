/*
 * An event payload carrying the id of the player it concerns.
 */
namespace Events.Player
{
    public class PlayerEvent
    {
        public int PlayerId;

        public PlayerEvent(int playerId)
        {
            PlayerId = playerId;
        }
    }
}
