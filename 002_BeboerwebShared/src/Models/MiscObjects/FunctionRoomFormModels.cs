/*
 * Declares an internal class with no members in the MiscObjects namespace.
 */
namespace Beboerweb.Shared.Models.MiscObjects
{
    class FunctionRoomFormModels
    {
    }
}
