/*
 * The signed-in account: the SDK's user id and token, and the player's name.
 */
using Swift;

namespace ProjectS.Game
{
    public class Player : SingleInstance<Player>
    {
        public string PlayerID { get; set; } = string.Empty;

        public string LTToken { get; set; } = string.Empty;

        public string NickName
        {
            get
            {
                var player = PlayerMgr.Instance.Player;
                return player == null ? string.Empty : player.Profile.Name;
            }
        }
    }
}
