// Namespaces that the business layer's usings name and that hold no type of their own.
namespace PrivoRo.DataAccessLayer.Account { }
namespace PrivoRo.DataAccessLayer.Admin { }
namespace PrivoRo.Models.Account.Login { }
namespace PrivoRo.Models.Notifications { }
namespace PrivoRo.Models.Forum.Forum { }
namespace PrivoRo.Models.Paymentgateway { }
namespace PrivoRo.Models.Login { }
namespace PrivoRo.Utilities.Logger { }
namespace PrivoRo.Utilities.ErrorHandler { }
