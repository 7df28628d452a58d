/// <summary>
/// Returns a Type rather than an instance, so an implementer can report a base class instead of its
/// own GetType().
/// </summary>
public interface IRegisteredComponent
{
    System.Type GetRegisteredComponentBaseClassType();
}
