/*
 * Declares an empty class with no fields or methods, so only its type carries meaning.
 */
namespace _scripts._by_scene._store._quest
{
    public class QuestChangedSignal
    {
    }
}
