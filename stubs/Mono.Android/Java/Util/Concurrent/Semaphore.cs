// Stand-in for the Android platform API (Mono.Android): Java.Util.Concurrent.Semaphore over SemaphoreSlim.
using System.Threading;

namespace Java.Util.Concurrent
{
    public class Semaphore : Java.Lang.Object
    {
        readonly SemaphoreSlim m_semaphore;

        public Semaphore(int permits) { m_semaphore = new SemaphoreSlim(permits); }

        public virtual void Acquire() => m_semaphore.Wait();

        public virtual void Release() => m_semaphore.Release();
    }
}
