/// <summary>
/// Holds a user's id, name, email and regDate as plain read-write properties; nothing checks or
/// converts the values, and regDate stays a string.
/// </summary>
public class drUser {
    private int id;
    private string name;
    private string email;
    private string regDate;

    public int Id {
        get { return id; }
        set { id = value; }
    }

    public string Name {
        get { return name; }
        set { name = value; }
    }

    public string Email {
        get { return email; }
        set { email = value; }
    }

    public string RegDate {
        get { return regDate; }
        set { regDate = value; }
    }
}
