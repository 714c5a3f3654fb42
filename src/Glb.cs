// Program-wide state shared with the host: the host ends when system_kill_flg is set.
public static class Glb
{
	public class Work
	{
		public int system_kill_flg;
	}

	public static Work Wk = new Work();
}
