/// <summary>
/// The car's root block; the car's other blocks are its children.
/// </summary>
public class DriverBlock : BlockObject
{
}
