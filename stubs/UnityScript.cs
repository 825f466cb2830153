// Stand-in for the UnityScript runtime (Boo.Lang, Boo.Lang.Runtime, UnityScript.Lang): the
// namespaces the game's scripts import, and the empty routine they return.
using System.Collections;

// a namespace only exists where it holds a type: these two hold nothing the scripts call
namespace Boo.Lang { public static class Builtins { } }

namespace Boo.Lang.Runtime { public static class RuntimeServices { } }

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator EmptyEnumerator { get { return new object[0].GetEnumerator(); } }
	}
}
