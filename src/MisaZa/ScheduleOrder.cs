namespace MisaZa
{
  /// <summary>
  /// MenuFirst is -1, which puts it ahead of callbacks scheduled at priority 0, such as TickTitle.
  /// </summary>
  public static class ScheduleOrder
  {
    // Lower priorities are updated first
    public const int MenuFirst = -1;
  }
}
