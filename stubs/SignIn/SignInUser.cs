// Stand-in for a sign-in service: the signed-in user it hands back.
public class SignInUser
{
	public string email;
}
