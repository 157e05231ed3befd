namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// An external view of any result that can be returned from a Google APIs Client API
    /// call.
    ///
    /// PendingResults that return generic types will have classes that implement this
    /// interface that extend from this interface.
    /// </summary>
    public interface Result {

      /// <summary>
      /// Get a Status object associated with this Result. The user should check that this Status
      /// is successful before calling any specific methods that may be associated with the result if
      /// it is one of a more restricted subclass.
      /// </summary>
      Status getStatus();
    }

    /// <summary>
    /// A callback interface for receiving the results for api requests.
    /// </summary>
    /// <typeparam name="R"> the Result type of this ResultCallback </typeparam>
    public interface ResultCallback<R> where R: Result

    {
        /// <summary>
        /// R is constrained to Result, so getStatus is always callable on the argument.
        /// </summary>
        void onResult(R arg_Result_1);
    }
}
