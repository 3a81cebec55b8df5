/*
 * Pay service without Java: Pay raises the TestForPay NGUI broadcast and CheckPayResult does
 * nothing.
 */
using UnityEngine;

namespace ralrarex.Panorama.Services.Windows
{
    public class WindowsPayService : WindowsServiceBase, IPayService
    {
        public WindowsPayService()
        {

        }

        public void Pay(string id,int i)
        {
            NGUITools.Broadcast("TestForPay");
        }

        public void CheckPayResult(string id)
        {
        }
    }
}
