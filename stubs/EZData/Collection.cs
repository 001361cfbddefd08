// Stand-in for EZData's Collection<T>: a bound list of item contexts that notifies its views.
using System.Collections.Generic;

namespace EZData
{
	public class Collection<T> where T : Context
	{
		readonly List<T> mItems = new List<T>();

		public event ItemInsertDelegate OnItemInsert;
		public event ItemsClearDelegate OnItemsClear;

		public Collection(bool autoSelect)
		{
		}

		public int Count { get { return mItems.Count; } }

		public T this[int index] { get { return mItems[index]; } }

		public void Add(T item)
		{
			mItems.Add(item);
			if (OnItemInsert != null) OnItemInsert(mItems.Count - 1, item);
		}

		public void Clear()
		{
			mItems.Clear();
			if (OnItemsClear != null) OnItemsClear();
		}
	}
}
