// Stand-in for the java.util interfaces that the converted code walks, with one list over .NET.
using System.Collections.Generic;

namespace java.util
{
    public interface EventListener
    {
    }

    public interface Iterator
    {
        bool hasNext();
        object next();
    }

    public interface Enumeration
    {
        bool hasMoreElements();
        object nextElement();
    }

    public interface List
    {
        bool isEmpty();
        object get(int index);
        Iterator iterator();
    }

    /// <summary>A java.util.List, Iterator and Enumeration over a .NET sequence.</summary>
    internal class ListOf : java.lang.Object, List, Iterator, Enumeration
    {
        private readonly IList<object> items;
        private int position;

        internal ListOf(IEnumerable<object> items)
        {
            this.items = new System.Collections.Generic.List<object>(items);
        }

        public bool isEmpty() => items.Count == 0;
        public object get(int index) => items[index];
        public Iterator iterator() => new ListOf(items);
        public bool hasNext() => position < items.Count;
        public object next() => items[position++];
        public bool hasMoreElements() => hasNext();
        public object nextElement() => next();
    }
}
