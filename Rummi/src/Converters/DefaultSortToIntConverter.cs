/*
 * Reuses the generic EnumToIntConverter base for the DefaultSort enum and adds nothing of its own.
 */
using Rummi.Models;
using Windows.UI.Xaml.Data;
using ReflectionIT.Universal.Converters;

namespace Rummi.Converters
{
    class DefaultSortToIntConverter : EnumToIntConverter<DefaultSort>
    {
    }
}
