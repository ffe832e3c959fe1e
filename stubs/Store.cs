// Stand-in for the app store's billing: a purchase answers unpaid. Only a test's own call sets
// it to answer paid.
using System;

namespace store
{
    public static class Store
    {
        internal static bool answersPaid;

        public static bool purchase(string productId)
        {
            Console.WriteLine("purchase " + productId + ": " + (answersPaid ? "paid" : "unpaid"));
            return answersPaid;
        }
    }
}
