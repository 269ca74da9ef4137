/// <summary>
/// The Vietnamese strings of the lucky box and the menu.
/// </summary>
public class VN
{
	public static string luot = "Lượt: ";
	public static string matluot = "Mất lượt";
	public static string them1luot = "Thêm 1 lượt";
	public static string them2luot = "Thêm 2 lượt";
	public static string them5luot = "Thêm 5 lượt";
	public static string nhanthuong = "Nhận thưởng";
	public static string nhanduoc = "Nhận được ";
	public static string toivuaquayhopmayman = "Tôi vừa quay hộp may mắn";
	public static string khach = "Khách ";
}
