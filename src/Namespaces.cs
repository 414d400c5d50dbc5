// Namespaces that files import and that hold no type of their own.
namespace SolveVan.Login { }
namespace SolveVan.MainScreen { }
namespace SolveVan.Updater { }
namespace SolveVan.TrayBookmark { }
namespace SolveVan.SecureConnections.Cryptography { }
namespace SolveVan.Database { }
namespace SolveVan.functions { }
namespace SolveVan.Model { }
namespace SolveVan.ElnorixResponses { }
namespace SolveVan.api { }
namespace SolveVan.lib { }
