// Stand-in for EZData's NguiRootContext: the component that binds the root context to the NGUI views.
using UnityEngine;

namespace EZData
{
	public class NguiRootContext : MonoBehaviour
	{
		public Context Context { get; private set; }

		public void SetContext(Context context)
		{
			Context = context;
		}
	}
}
