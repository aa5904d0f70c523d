// Stand-in for Steamworks.NET's Callback<T>: a handler for callbacks of type T delivered by SteamAPI.RunCallbacks.
namespace Steamworks
{
    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        readonly DispatchDelegate _func;

        Callback(DispatchDelegate func)
        {
            _func = func;
            SteamAPI.Register(typeof(T), func);
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        public void Unregister()
        {
            SteamAPI.Unregister(typeof(T), _func);
        }
    }
}
