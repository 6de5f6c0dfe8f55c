using Galsavel.Framework.Collections;

namespace JaldaNor
{
    /// <summary>
    /// A web query that runs in the background; once it has its result it is put on
    /// FinishedQueries, which the program's tick empties.
    /// </summary>
    public abstract class APIQuery
    {
        static LockFreeQueue<APIQuery> finishedQueries = new LockFreeQueue<APIQuery>();

        public static LockFreeQueue<APIQuery> FinishedQueries
        {
            get { return finishedQueries; }
        }

        protected void Finish(object result)
        {
            Result = result;
            finishedQueries.Enqueue(this);
        }

        public object Result { get; private set; }
    }
}
