// Stands in for the Vungle plug-in's AdFinishedEventArgs.
public class AdFinishedEventArgs
{
}
