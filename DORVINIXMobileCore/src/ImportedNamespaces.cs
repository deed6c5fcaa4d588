// Namespaces the core's files import (BaseVideoService, VideoManager) though nothing the core calls
// lives in them yet; a using of a namespace that does not exist does not compile.
namespace DORVINIX.Mobile.DataObjects
{
}

namespace DORVINIX.Mobile.Util.Android
{
}
