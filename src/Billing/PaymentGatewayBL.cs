/*
 * Empty payment gateway business class with only a parameterless constructor.
 */
using PrivoRo.Models.Common;
using PrivoRo.Models.Calender;

namespace PrivoRo.BusinessLayer.Billing
{
    public class PaymentGatewayBL
    {
        public PaymentGatewayBL()
        {
            
        }
    }
}
