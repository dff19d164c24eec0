// Stand-in for Unity Standard Assets' image-effect base (PostEffectsBase): a camera effect that can be switched on and off.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
}
