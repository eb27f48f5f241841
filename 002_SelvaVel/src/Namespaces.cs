// Namespaces that some files import; nothing is taken from them.
namespace CommunicationStruct { }
namespace RaldaNor { }
namespace RMDebug { }
