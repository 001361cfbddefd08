// Stand-in for EZData's Property<T>: a bound value that notifies its views on a change.
using System.Collections.Generic;

namespace EZData
{
	public class Property<T>
	{
		T mValue;

		public event NotifyPropertyChanged OnChange;

		public T GetValue()
		{
			return mValue;
		}

		public void SetValue(T value)
		{
			if (EqualityComparer<T>.Default.Equals(mValue, value)) return;
			mValue = value;
			if (OnChange != null) OnChange();
		}
	}
}
