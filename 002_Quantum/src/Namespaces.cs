// Namespaces that systems import but that hold no types of their own.
namespace Quantum.Retimed.Components { }
namespace Quantum.Retimed.Components.Enemy { }
namespace Quantum.Retimed.Filters { }
namespace Quantum.Retimed.Props { }
namespace Quantum.Retimed.Api.Game { }
