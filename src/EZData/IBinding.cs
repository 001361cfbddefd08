/*
 * Contract for bindings: react to a context change and expose referenced paths.
 */
using System.Collections.Generic;
using System.Collections;

namespace EZData
{
	public interface IBinding
	{
		void OnContextChange();
		IList<string> ReferencedPaths { get;}
	}
}
