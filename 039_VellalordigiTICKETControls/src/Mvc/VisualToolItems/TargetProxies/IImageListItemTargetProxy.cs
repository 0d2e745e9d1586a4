/*
 * Commanding proxy for image-list items, whose image is chosen by string key or integer index.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies
{
    internal interface IImageListItemTargetProxy : ICommandingTargetProxy, ITargetProxy, System.ComponentModel.ISynchronizeInvoke
    {
        string ImageKey { get; set; }
        int ImageIndex { get; set; }
    }
}
