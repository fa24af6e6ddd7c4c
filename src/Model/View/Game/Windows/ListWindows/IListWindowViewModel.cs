namespace Planet.Model.View.Game.Windows.ListWindows
{
    using System.Collections.Generic;
    using Planet.Tools;

    /// <summary>
    /// Shared contract for list windows, whose rows are pairs of a label and an attached value.
    /// </summary>
    public interface IListWindowViewModel
    {
        /*
         * ReadOnlyCollection<Couple<string, object>> is not convenient for list window
         * because we need to call InitializeList method to update window list
         */
        List<Couple<string, object>> Items { get; }

        /// <summary>
        /// Tells whether a value taken from a row can be accepted by this list.
        /// </summary>
        bool IsValid(object value);

        void Reset();
    }
}
