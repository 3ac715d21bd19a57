/*
 * Carries login form values; blank Required fields make ModelState invalid, and SavePassword
 * chooses a persistent sign-in cookie.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace CourseManager.WebUI.ViewModels
{
    public class LoginModel
    {

        [Required(ErrorMessage = "Campo requerido")]
        public string UserName { get; set; }

        [Required(ErrorMessage = "Campo requerido")]
        public string Password { get; set; }

        public bool SavePassword { get; set; }

    }
}
