/*
 * Declares an internal read-only contract that exposes a single untyped Value for implementers to
 * return.
 */
#region NameSpaces

using Autodesk.AutoCADM.Interop.Ribbon;

#endregion
namespace Autodesk.AutoCADM.Ribbon
{
    #region IValue Interface Definition

    internal interface IValue
    {
        #region Properties

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        object Value
        {
            get;
        }

        #endregion
    }

    #endregion
}
