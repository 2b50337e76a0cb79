// Stand-in of the platform's billing service, the app store behind StoreManagerUnity. It answers as the store
// does for a player who has paid nothing: nothing is owned, every purchase fails and a restore finds nothing.
// Store.current is the store in use; only the tests put another one there.
using System;
using UnityEngine;

namespace Billing
{
    public interface IStore
    {
        bool owns(string sku);

        /// <summary>Buys the product; done(true) once it is paid.</summary>
        void purchase(string sku, Action<bool> done);

        /// <summary>Looks for the products bought before; done(true) when it found some.</summary>
        void restore(Action<bool> done);
    }

    public static class Store
    {
        public static IStore current = new UnpaidStore();
    }

    public class UnpaidStore : IStore
    {
        public bool owns(string sku) => false;

        public void purchase(string sku, Action<bool> done)
        {
            Engine.log.Add("store purchase " + sku + ": not paid");
            done(false);
        }

        public void restore(Action<bool> done)
        {
            Engine.log.Add("store restore: nothing bought");
            done(false);
        }
    }
}
