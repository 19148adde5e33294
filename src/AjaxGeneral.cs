// The package's shared Ajax type that the attendance pages register beside their own; their script calls none of its methods.
public class AjaxGeneral
{
}
