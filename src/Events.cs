/*
 * Declares a callback type that receives an event name plus values keyed by AnaliticParams.
 */
using System.Collections.Generic;

public delegate void EventSenderDelegate (string eventName, Dictionary<AnaliticParams, object> values);
