/*
 * Tutorial identifiers; Welcome has value zero, so an unset field gives Welcome.
 */
namespace _scripts._by_scene._store._tutorial;

public enum TutorialId
{
    Welcome,
    CashRegister,
    CashRegisterNoCash,
    ClickAndCollect
}
