/*
 * Horizontal text alignment choices used for report column titles and data.
 */
using PelviMexUtilities;

namespace NorreLix
{
    public enum T_HORIZONTAL_ALIGNMENT { LEFT, CENTRE, RIGHT };

}
