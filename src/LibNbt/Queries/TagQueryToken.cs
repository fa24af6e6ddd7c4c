/*
 * Holds one named step of a tag query and the query it belongs to; both properties can be set only
 * within the assembly.
 */
namespace LibNbt.Queries
{
    public class TagQueryToken
    {
        #region Constructors

        public TagQueryToken()
        {}

        #endregion

        #region Public properties

        public TagQuery Query
        {
            get;
            internal set;
        }

        public string Name
        {
            get;
            internal set;
        }

        #endregion
    }
}
