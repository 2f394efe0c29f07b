using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

#pragma warning disable 1591

namespace DentedPixel
{
	/// <summary>
	/// Empty class with no members or behaviour.
	/// </summary>
	public class LeanDummy
	{
	}
}
#pragma warning restore 1591
