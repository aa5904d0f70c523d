// Stand-in for Steamworks.NET's Callback<T>: a handler for callbacks of type T delivered by SteamAPI.RunCallbacks.
namespace Steamworks
{
    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        Callback(DispatchDelegate func)
        {
            SteamAPI.Register(typeof(T), func);
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }
    }
}
