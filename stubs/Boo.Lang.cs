// Stand-in for Boo.Lang, the Boo language runtime (not served by NuGet): only its Hash, a Hashtable,
// which the scripts fill with iTween arguments.
using System.Collections;

namespace Boo.Lang
{
	public class Hash : Hashtable { }
}
