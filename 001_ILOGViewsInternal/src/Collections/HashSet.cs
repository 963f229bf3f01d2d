/*
 * Keeps a set of objects as the keys of a private Hashtable, each mapped to itself, so all members
 * answer straight from the table and enumeration or copying yields the keys.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.Views.Internal.Collections
{
  /// <summary>
  /// A set of objects, compared by Equals and GetHashCode.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class HashSet : ICollection
  {
    public HashSet ()
    {
    }

    public void Add (object o)
    {
      // Assigning through the indexer makes adding a duplicate a no-op instead of the exception
      // Hashtable.Add would throw; a null object still throws.
      _table[o] = o;
    }

    public void Remove (object o)
    {
      _table.Remove (o);
    }

    public bool Contains (object o)
    {
      return _table.ContainsKey (o);
    }

    public void Clear ()
    {
      _table.Clear();
    }

    public int Count
    {
      get {
	return _table.Count;
      }
    }

    public bool IsSynchronized
    {
      get {
	return false;
      }
    }

    public object SyncRoot
    {
      get {
	return this;
      }
    }

    public void CopyTo (Array array, int index)
    {
      _table.Keys.CopyTo (array, index);
    }

    public IEnumerator GetEnumerator ()
    {
      return _table.Keys.GetEnumerator();
    }

    private Hashtable _table = new Hashtable();
  }
}
