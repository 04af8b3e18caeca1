using MockingBird.Simulator.Framework.Configuration;

namespace MockingBird.Studio.UI
{
    /// <summary>
    /// One row of the Operations grid; the grid makes a column of each property, in this order.
    /// </summary>
    public class BindableOperationEntry
    {
        public string OperationName { get; set; }
        public bool IsOneWay { get; set; }
        public ResponseBehaviourType ResponseBehavior { get; set; }
        public ErrorType ErrorType { get; set; }
        public string FileName { get; set; }
    }
}
