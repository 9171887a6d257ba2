// Stand-in for the Android platform API (Mono.Android): Java.Util Vector, Stack, Collections, IComparator, Date and Calendar.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Java.Util
{
    public interface IComparator : Android.Runtime.IJavaObject
    {
        int Compare(Java.Lang.Object lhs, Java.Lang.Object rhs);
    }

    public class Collections : Java.Lang.Object
    {
        public static void Sort(IList list, IComparator comparator)
        {
            var sorted = list.Cast<Java.Lang.Object>().OrderBy(o => o, Comparer<Java.Lang.Object>.Create(comparator.Compare)).ToList();
            for (int i = 0; i < sorted.Count; i++) list[i] = sorted[i];
        }
    }

    public class Vector : Java.Lang.Object
    {
        readonly List<Java.Lang.Object> m_items = new List<Java.Lang.Object>();

        public virtual int Size() { lock (m_items) return m_items.Count; }

        public virtual Java.Lang.Object Get(int location) { lock (m_items) return m_items[location]; }

        public virtual Java.Lang.Object LastElement()
        {
            lock (m_items)
            {
                // Java throws NoSuchElementException; this throws InvalidOperationException
                // carrying that name as message.
                if (m_items.Count == 0) throw new InvalidOperationException("NoSuchElementException");
                return m_items[m_items.Count - 1];
            }
        }

        public virtual bool Add(Java.Lang.Object @object) { lock (m_items) m_items.Add(@object); return true; }

        public virtual bool Contains(Java.Lang.Object @object) { lock (m_items) return m_items.Contains(@object); }

        public virtual bool Remove(Java.Lang.Object @object) { lock (m_items) return m_items.Remove(@object); }

        public virtual void RemoveAllElements() { lock (m_items) m_items.Clear(); }

        public virtual void CopyInto(Java.Lang.Object[] elements) { lock (m_items) m_items.CopyTo(elements); }
    }

    /// <summary>
    /// No Push, Pop or Peek in this stub, unlike Java's Stack.
    /// </summary>
    public class Stack : Vector { }

    public class Date : Java.Lang.Object
    {
        readonly long m_millis;

        public Date() : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) { }

        public Date(long milliseconds) { m_millis = milliseconds; }

        internal DateTime LocalTime => DateTimeOffset.FromUnixTimeMilliseconds(m_millis).LocalDateTime;

        public virtual string ToLocaleString() => LocalTime.ToString("MMM d, yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
    }

    public abstract class Calendar : Java.Lang.Object
    {
        public static Calendar Instance => new GregorianCalendar();

        public virtual long TimeInMillis { get; set; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public class GregorianCalendar : Calendar { }
}
