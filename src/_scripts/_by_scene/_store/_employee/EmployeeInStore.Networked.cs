using Fusion;

namespace _scripts._by_scene._store._employee
{
    /// <summary>
    /// The id of the employee model that the player chose; setting it spawns the model.
    /// </summary>
    public partial class EmployeeInStore
    {
        [Networked, OnChangedRender(nameof(OnEmployeeIdChanged))]
        public NetworkString<_64> EmployeeId { get; set; }
    }
}
