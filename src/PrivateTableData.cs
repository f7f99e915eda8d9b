/// <summary>
/// Private table stake settings: max_boot is a percentage of the balance, min_boot the smallest
/// stake, multiple the slider step and round what the cap is rounded up to.
/// </summary>
public class PrivateTableData {
	public	int		max_boot;
	public	long	min_boot;
	public	long	multiple;
	public	long	round;
}
