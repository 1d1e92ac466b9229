/// <summary>
/// Holds a WWW_MODE together with the object array of parameters passed with it.
/// </summary>
public class UserQuery {

	public WWW_MODE mode;
	public object[] param;

	public UserQuery (WWW_MODE _mode, object[] _param) {
		mode = _mode;
		param = _param;
	}

}
