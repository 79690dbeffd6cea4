// Stand-in for the Unity engine (not Unity itself): a navigation agent on flat open ground, with
// no navigation mesh behind it.
namespace UnityEngine.AI
{
	/// <summary>Walks its transform straight toward the destination at speed each frame while enabled.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		bool hasPath;
		Vector3 target;

		public Vector3 destination { get { return hasPath ? target : transform.position; } set { SetDestination(value); } }
		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0; } }

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasPath = true;
			return true;
		}

		void Update()
		{
			if(hasPath)
				transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>The ground is flat and open, so the point itself is on the mesh.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}
}
