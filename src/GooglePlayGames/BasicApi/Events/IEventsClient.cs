namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;
    using GooglePlayGames;

    /// <summary>
    /// Both fetches report through callbacks with a ResponseStatus, and DataSource picks cache or
    /// network. IncrementEvent takes a uint, so a negative step count cannot be passed.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Asynchronously retrieve a collection of all visible events
        /// </summary>
        /// <param name="callback">The callback that will be triggered when the server responds.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Asynchronously retrieve the event specified by eventId.
        /// </summary>
        /// <param name="eventId">The ID of the event to retrieve progress for.</param>
        /// <param name="callback">The callback that will be triggered when the server responds.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the event by stepsToIncrement. May be called with 0 to ensure that the event is visible, without incrementing.
        /// </summary>
        /// <param name="eventId">The ID of the event to increment.</param>
        /// <param name="stepsToIncrement">The number of steps to increment the event by. May be 0.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
