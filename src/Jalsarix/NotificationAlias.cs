// Notification and NotificationManager are reached without `using Jalsarix;` in some views (e.g. AchiementGiftBoxView).
global using Notification = Jalsarix.Notification;
global using NotificationManager = Jalsarix.NotificationManager;
