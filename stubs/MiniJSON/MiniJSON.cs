// Stand-in for the MiniJSON library: the error dialogs import its namespace and call none of it.
namespace MiniJSON
{
}
