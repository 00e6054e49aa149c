// Namespaces the scripts import but hold nothing the code uses.
namespace StateSystem { }
namespace ScreenSystem { }
namespace SaveDataSystem { }
namespace FadeSystem { }
namespace ConstVariable { }
