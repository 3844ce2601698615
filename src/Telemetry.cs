/*
 * Screen and Event forward to one shared static instance. It builds a Google Analytics app-view or
 * event hit, turns each Param into a custom dimension and logs the hit. When
 * GoogleAnalyticsV3.getInstance() returns null, the hit is dropped without notice.
 */
using UnityEngine;

/// <summary>
/// These numbers are used directly as custom dimension indices: MOVE_COUNT fills dimension 1 and
/// RATE fills dimension 4.
/// </summary>
public enum AnaliticParams{
    MOVE_COUNT = 1,
    LEVEL_NAME = 2,
    IS_COMPLETE = 3,
    RATE = 4
}

/// <summary>
/// The value must be non-null, because it is sent as value.ToString().
/// </summary>
public struct Param {
    public AnaliticParams param;
    public object value;

    public Param(AnaliticParams param, object value){
        this.param = param;
        this.value = value;
    }
}

public class Telemetry {

    static Telemetry telemetry = new Telemetry();

    public static void Screen(string name, params Param[] parameters){
        telemetry.ScreenSender(name, parameters);
    }

    public static void Event(string category, string action, string label, long data, params Param[] parameters){
        telemetry.EventSender(category, action, label, data, parameters);
    }

    public static void Event(string category, string action, string label) {
        // Shorthand that sends event value 0 and no custom dimensions.
        telemetry.EventSender(category, action, label, 0, new Param[] {});
    }

    void ScreenSender(string name, params Param[] parameters){
        if(GoogleAnalyticsV3.getInstance()!=null){
            var builder = new AppViewHitBuilder().SetScreenName(name);
            foreach (Param param in parameters){
                // The enum number becomes the dimension index, and the value is sent as its string
                // form.
                builder.SetCustomDimension((int)param.param, param.value.ToString());
            }
            Send(builder);
        }
    }

    void EventSender(string category, string action, string label, long value, params Param[] parameters){
        if(GoogleAnalyticsV3.getInstance()!=null){
            var builder = new EventHitBuilder().SetEventCategory(category).SetEventAction(action).SetEventLabel(label).SetEventValue(value);
            foreach (Param param in parameters){
                builder.SetCustomDimension((int)param.param, param.value.ToString());
            }
            Send(builder);
        }
    }

    /// <summary>
    /// Overloads chosen by builder type: app-view hits go to LogScreen, event hits go to LogEvent.
    /// </summary>
    void Send(AppViewHitBuilder builder){
        GoogleAnalyticsV3.getInstance().LogScreen(builder);
    }

    void Send(EventHitBuilder builder) {
        GoogleAnalyticsV3.getInstance().LogEvent(builder);
    }

}
