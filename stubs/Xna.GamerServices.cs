// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices (Guide, Gamer). No Xbox Live and no
// marketplace: the game always runs as the trial ("not bought"), nobody is signed in, the guide's
// marketplace and sign-in only print what would open, and the storage device selector picks the
// one device at once. Only the tests may turn trial mode off or sign a gamer in (internal setters).
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        /// <summary>
        /// True on every start: nothing in the program or the stand-in buys the game.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            Task<StorageDevice> result = Task.FromResult(new StorageDevice());
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("guide: marketplace for player " + player);
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("guide: sign-in, " + paneCount + " pane" + (onlineOnly ? ", online profiles only" : ""));
        }
    }

    public class Gamer
    {
        /// <summary>
        /// The gamer signed in on each pad; empty on every start.
        /// </summary>
        public static GamerCollection SignedInGamers { get; internal set; } = new GamerCollection();

        public string Gamertag { get; internal set; }

        public bool IsSignedInToLive { get; internal set; }
    }

    public class GamerCollection
    {
        private readonly Gamer[] _gamers = new Gamer[4];

        public Gamer this[PlayerIndex playerIndex]
        {
            get { return _gamers[(int)playerIndex]; }
            internal set { _gamers[(int)playerIndex] = value; }
        }
    }
}
