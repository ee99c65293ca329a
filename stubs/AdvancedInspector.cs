// Stand-in for the inspector extension that shows the nodes' fields in the Unity editor. Each
// attribute keeps the name of the method it binds; the inspector (here the example) calls it.
using System;

namespace AdvancedInspector {

  public class InspectAttribute : Attribute {
    public string MethodName;
    public InspectAttribute() { }
    public InspectAttribute(string methodName) { MethodName = methodName; }
  }

  public class DescriptorAttribute : Attribute {
    public string MethodName;
    public DescriptorAttribute(string methodName) { MethodName = methodName; }
  }

  public class RestrictAttribute : Attribute {
    public string MethodName;
    public RestrictAttribute(string methodName) { MethodName = methodName; }
  }

  public class CollectionAttribute : Attribute { }

  /// <summary>The label the inspector shows for a field.</summary>
  public class Description {
    public string Name;
    public Description(string name) { Name = name; }
  }
}
