/*
 * The shape of a booking reply: a status code, a status message, and a response holding the
 * appointment id.
 */
namespace Telriria.Models
{
    public class BookAppointmentUS
    {
        public int statusCode { get; set; }
        public string responseStatusMessage { get; set; }
        public Response response { get; set; }
    }

    public class Response
    {
        public string appointmentId { get; set; }
    }
}
