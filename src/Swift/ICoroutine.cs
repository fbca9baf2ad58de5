/*
 * Coroutine handle that exposes only whether it has finished.
 */
using UnityEngine;
namespace Swift
{
	public interface ICoroutine
	{
		bool Finished
		{
			get;
		}
	}
}
