// Namespaces that the business layer's usings name and that hold no type of their own yet.
namespace PrivoRo.DataAccessLayer.Account { }
namespace PrivoRo.DataAccessLayer.Admin { }
namespace PrivoRo.DataAccessLayer.Discuss { }
namespace PrivoRo.Models.Account.Login { }
namespace PrivoRo.Models.Notifications { }
namespace PrivoRo.Models.Forum.Forum { }
namespace PrivoRo.Models.Discuss { }
namespace PrivoRo.Models.Calender { }
