/*
 * Sends a test message for an emailing draft without touching stored data. A transient Emailing is
 * built from the request's subject, content and images, and its SendTest runs with the injected
 * sender toward request.To. Any failure is rethrown as a ServerException.
 */
using System;

using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Mailing.DTOs;
using CALVILIO.POS.Bus.Mailing.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Domain.Mailing;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.Mailing.Impl;
using CALVILIO.POS.ApplicationCore.Exceptions;

namespace CALVILIO.POS.Server.Handlers.Mailing
{
    public class SendEmailTestHandler : AutoCommitMessageHandler<SendEmailingTestRequest>
    {
        private readonly IEmailSender sender;

        public SendEmailTestHandler(IEmailSender sender)
        {
            this.sender = sender;
        }

        protected override AbstractMessage Process(SendEmailingTestRequest request)
        {
            Emailing emailing = new Emailing
            {
                HeaderImage = request.Emailing.HeaderImage,
                FooterImage = request.Emailing.FooterImage,
                Content = request.Emailing.Content, 
                Subject = request.Emailing.Subject
            };

            try
            {
                emailing.SendTest(sender, request.To);
            }
            catch (Exception ex)
            {
                // Every exception type is caught and turned into a ServerException whose text
                // comes from EmailTester.FormatEmailException. The original exception is not
                // attached as the inner exception.
                throw new ServerException(EmailTester.FormatEmailException( ex ));
            }

            return new SendEmailingTestResponse();
        }
    }
}
