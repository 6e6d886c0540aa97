// Plug-in stand-in: Spine's skeleton data, a blank art placeholder (no Spine data is shipped).
public class SkeletonDataAsset : UnityEngine.Asset
{
}
