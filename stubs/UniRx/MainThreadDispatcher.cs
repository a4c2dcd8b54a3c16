// Stands in for UniRx's dispatcher: everything already runs on the engine's one thread.
namespace UniRx
{
    public static class MainThreadDispatcher
    {
        public static void Initialize()
        {
        }
    }
}
