// Stand-in for Unity IAP (UnityEngine.Purchasing): in-app billing.
// The game's scripts import the namespace but call none of its members, so nothing here can
// report a purchase: every purchase stays unpaid (the Settings ...Purchased flags keep their
// defaults unless a test sets them itself).
namespace UnityEngine.Purchasing
{
}
