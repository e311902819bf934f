/// <summary>
/// Two modes with no explicit values, so DONT_REQUIRE_LISTENER is 0 and REQUIRE_LISTENER is 1.
/// </summary>
public enum MessengerMode
{
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER,
}
