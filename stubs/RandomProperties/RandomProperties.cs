// Stand-in for the RandomProperties asset: the scripts only import its namespace.
namespace RandomProperties
{
}
