// Stand-in for the EasyMVC framework: the gacha scripts import its namespaces and call none of it.
namespace EasyMVC { }
namespace EasyMVC.AppCore { }
namespace EasyMVC.Scene { }
namespace EasyMVC.Scene.AppCore { }
namespace EasyMVC.Service.Wap { }
namespace EasyMVC.UIKit { }
