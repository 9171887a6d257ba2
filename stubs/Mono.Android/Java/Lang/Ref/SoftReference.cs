// Stand-in for the Android platform API (Mono.Android): Java.Lang.Ref.SoftReference, holding its referent.
namespace Java.Lang.Ref
{
    public class SoftReference : Object
    {
        readonly Object m_referent;

        public SoftReference(Object referent) { m_referent = referent; }

        public virtual Object Get() => m_referent;
    }
}
