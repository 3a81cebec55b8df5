/*
 * Empty abstract base for WindowsGlobalService; it holds no state.
 */
using UnityEngine;

public abstract class WindowsServiceBase
{
	protected WindowsServiceBase() {}
}
