using UnityEngine;

namespace Zensator
{
    // Base of the game's scene objects. The life-cycle virtuals stay empty: many overrides skip base.
    public class JObject : MonoBehaviour
    {
        public virtual void Awake() { }
        public virtual void OnEnable() { }
        public virtual void OnDisable() { }
        public virtual void OnDestroy() { }

        public Vector3 Position => transform.position;

        // Turns about Y only: smooth turns by the factor speed * deltaTime each call, else snaps.
        public void LookAt(Vector3 target, bool smooth, float speed)
        {
            var dir = target - transform.position;
            dir.y = 0f;
            if (dir.sqrMagnitude < 1e-8f)
                return;
            var look = Quaternion.LookRotation(dir);
            transform.rotation = smooth ? Quaternion.Slerp(transform.rotation, look, speed * Time.deltaTime) : look;
        }

        public void LookAt(JObject target, bool smooth, float speed)
        {
            if (target != null)
                LookAt(target.Position, smooth, speed);
        }

        // Moves on X and Z only (the height stays), facing the target as LookAt(target, smooth, speed).
        public void MoveTowardsXZ(Vector3 target, float maxDistanceDelta, bool smooth, float speed)
        {
            LookAt(target, smooth, speed);
            var pos = transform.position;
            var flat = Vector3.MoveTowards(new Vector3(pos.x, 0f, pos.z), new Vector3(target.x, 0f, target.z), maxDistanceDelta);
            transform.position = new Vector3(flat.x, pos.y, flat.z);
        }

        // Destroys this object's GameObject at the end of the frame.
        public void Destroy()
        {
            Destroy(gameObject);
        }
    }

    public class JListItem_base : JObject { }
}
