/*
 * Empty abstract base shared by the Windows service classes.
 */
using UnityEngine;

namespace ralrarex.Panorama.Services.Windows
{
    public abstract class WindowsServiceBase
    {


        protected WindowsServiceBase()
        {
        }

    }
}
