using UnityEngine.AI;

public static class Utils {
	/// <summary>
	/// The four bits of a hex digit, most significant first, so '6' gives 0110.
	/// </summary>
	public static bool[] Hex2Bin(char c) {
		int n = System.Convert.ToInt32(c.ToString(), 16);
		return new bool[] { (n & 8) != 0, (n & 4) != 0, (n & 2) != 0, (n & 1) != 0 };
	}
	
	public static bool NavMeshAgentArrived(NavMeshAgent agent) {
		return !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance;
	}
}
