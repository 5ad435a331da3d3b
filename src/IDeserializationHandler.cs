namespace President{
/// <summary>
/// ObjSerializer calls OnDeserialize on an object once it has been filled from its data, so the
/// object can build what it derives from the fields read.
/// </summary>
public interface IDeserializationHandler{
	void OnDeserialize();
}
}
