// Server stand-in: the parameters the game server pushes. No server is reached, so none are set and every
// caller reads its default.
using System.Collections.Generic;

namespace ServerLib
{
    public class ServerData
    {
        public static Dictionary<string, string> Dynamicparams = new Dictionary<string, string>();
    }
}
