/// <summary>
/// Callback with no arguments: button clicks, message box answers, timers.
/// </summary>
public delegate void Function();

/// <summary>
/// Callback with one boxed argument, for example the chosen Lang or a pause mode.
/// </summary>
public delegate void Function1(object value);
