// Stands in for TouchScript: the project imports the namespace and uses none of its types (a namespace
// needs a type to exist).
namespace TouchScript { public class TouchManager { } }
