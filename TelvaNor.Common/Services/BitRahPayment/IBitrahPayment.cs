/*
 * Defines the gateway contract: submit an order, or look one up by refId, with both returning the
 * same result shape.
 */
using TelvaNor.Common.Services.BitRahPayment.Models;
using System.Threading.Tasks;

namespace TelvaNor.Common.Services.BitRahPayment
{
    public interface IBitrahPayment
    {
        public Task<BitrahPaymentReuslt> PaymentRequest(BitrahPaymentRequest request);
        public Task<BitrahPaymentReuslt> PaymentVerify(string refId);
    }
}
