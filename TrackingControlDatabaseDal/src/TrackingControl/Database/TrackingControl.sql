-- TrackingControl database: created by DatabaseControl when TrackingControl.db is missing.

CREATE TABLE m_version (
  id INTEGER PRIMARY KEY,
  version INTEGER NOT NULL,
  encryption INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE m_control (
  m_control_id INTEGER PRIMARY KEY AUTOINCREMENT,
  host_name TEXT NOT NULL,
  port_no INTEGER NOT NULL,
  description TEXT,
  presetlist_step_operation INTEGER NOT NULL DEFAULT 0,
  parliament_step_operation INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE m_user_authority (
  m_user_authority_id INTEGER PRIMARY KEY,
  authority_level INTEGER NOT NULL
);

CREATE TABLE m_user (
  m_user_id INTEGER PRIMARY KEY AUTOINCREMENT,
  login_id TEXT NOT NULL,
  login_password TEXT NOT NULL,
  m_user_authority_id INTEGER NOT NULL,
  window_position TEXT
);

CREATE TABLE m_camera_user (
  m_user_id INTEGER NOT NULL,
  m_camera_id INTEGER NOT NULL
);

CREATE TABLE m_camera (
  m_camera_id INTEGER PRIMARY KEY AUTOINCREMENT,
  name TEXT,
  ip_address TEXT,
  port_no INTEGER,
  login TEXT,
  password TEXT,
  sub_name TEXT,
  sub_ip_address TEXT,
  sub_port_no INTEGER,
  sub_login TEXT,
  sub_password TEXT,
  camera_type INTEGER NOT NULL DEFAULT 0,
  frame INT,
  image_path TEXT,
  zoom INTEGER NOT NULL DEFAULT 0,
  height INTEGER NOT NULL DEFAULT 0,
  distance INTEGER NOT NULL DEFAULT 0,
  angle INTEGER NOT NULL DEFAULT 0,
  angle_mode TEXT NOT NULL DEFAULT '1,1,1',
  angle_zoom TEXT NOT NULL DEFAULT '0,0,0',
  detection TEXT DEFAULT 'auto',
  lost TEXT DEFAULT 'none',
  lost_action_wait_sec INTEGER NOT NULL DEFAULT 0,
  auto_start INTEGER NOT NULL DEFAULT 0,
  sensitivity INTEGER NOT NULL DEFAULT 0,
  template_matching_level INTEGER NOT NULL DEFAULT 0,
  disable_area TEXT NOT NULL DEFAULT '0,0,0,0',
  detect_area TEXT NOT NULL DEFAULT '0,360',
  scene_file_name TEXT,
  m_face_recognition_id INTEGER,
  m_preset_id INTEGER,
  preset_color TEXT,
  image_capture_type INTEGER NOT NULL DEFAULT 0,
  sdi_channel_no INTEGER NOT NULL DEFAULT 0,
  target_speed INTEGER,
  zoom_speed_state INTEGER NOT NULL DEFAULT 0,
  m_thumbnail_id INTEGER,
  m_main_image_id INTEGER
);

CREATE TABLE m_thumbnail (
  m_thumbnail_id INTEGER PRIMARY KEY AUTOINCREMENT,
  thumnail TEXT
);

CREATE TABLE m_preset (
  m_preset_id INTEGER PRIMARY KEY,
  preset_0 TEXT,
  preset_1 TEXT,
  preset_2 TEXT,
  preset_3 TEXT,
  preset_4 TEXT,
  preset_5 TEXT,
  preset_6 TEXT,
  preset_7 TEXT,
  preset_8 TEXT,
  preset_9 TEXT,
  preset_10 TEXT,
  preset_11 TEXT,
  preset_12 TEXT,
  preset_13 TEXT,
  preset_14 TEXT,
  preset_15 TEXT,
  preset_16 TEXT,
  preset_17 TEXT,
  preset_18 TEXT,
  preset_19 TEXT,
  preset_20 TEXT,
  preset_21 TEXT,
  preset_22 TEXT,
  preset_23 TEXT,
  preset_24 TEXT,
  preset_25 TEXT,
  preset_26 TEXT,
  preset_27 TEXT,
  preset_28 TEXT,
  preset_29 TEXT,
  preset_30 TEXT,
  preset_31 TEXT,
  preset_32 TEXT,
  preset_33 TEXT,
  preset_34 TEXT,
  preset_35 TEXT,
  preset_36 TEXT,
  preset_37 TEXT,
  preset_38 TEXT,
  preset_39 TEXT,
  preset_40 TEXT,
  preset_41 TEXT,
  preset_42 TEXT,
  preset_43 TEXT,
  preset_44 TEXT,
  preset_45 TEXT,
  preset_46 TEXT,
  preset_47 TEXT,
  preset_48 TEXT,
  preset_49 TEXT,
  preset_50 TEXT,
  preset_51 TEXT,
  preset_52 TEXT,
  preset_53 TEXT,
  preset_54 TEXT,
  preset_55 TEXT,
  preset_56 TEXT,
  preset_57 TEXT,
  preset_58 TEXT,
  preset_59 TEXT,
  preset_60 TEXT,
  preset_61 TEXT,
  preset_62 TEXT,
  preset_63 TEXT,
  preset_64 TEXT,
  preset_65 TEXT,
  preset_66 TEXT,
  preset_67 TEXT,
  preset_68 TEXT,
  preset_69 TEXT,
  preset_70 TEXT,
  preset_71 TEXT,
  preset_72 TEXT,
  preset_73 TEXT,
  preset_74 TEXT,
  preset_75 TEXT,
  preset_76 TEXT,
  preset_77 TEXT,
  preset_78 TEXT,
  preset_79 TEXT,
  preset_80 TEXT,
  preset_81 TEXT,
  preset_82 TEXT,
  preset_83 TEXT,
  preset_84 TEXT,
  preset_85 TEXT,
  preset_86 TEXT,
  preset_87 TEXT,
  preset_88 TEXT,
  preset_89 TEXT,
  preset_90 TEXT,
  preset_91 TEXT,
  preset_92 TEXT,
  preset_93 TEXT,
  preset_94 TEXT,
  preset_95 TEXT,
  preset_96 TEXT,
  preset_97 TEXT,
  preset_98 TEXT,
  preset_99 TEXT,
  preset_index_map TEXT
);

CREATE TABLE m_rp_camera (
  camera_id INTEGER PRIMARY KEY,
  camera_ip TEXT,
  http_port_no INTEGER,
  rcv_port_no INTEGER
);

CREATE TABLE m_category (
  m_category_id INTEGER PRIMARY KEY AUTOINCREMENT,
  name TEXT NOT NULL,
  default_color TEXT NOT NULL DEFAULT '#09375a',
  size INTEGER NOT NULL DEFAULT 3,
  camera_size INTEGER NOT NULL DEFAULT 2,
  background_image_path TEXT,
  background_image TEXT
);

CREATE TABLE m_camera_category (
  m_category_id INTEGER NOT NULL,
  m_camera_id INTEGER NOT NULL
);

CREATE TABLE m_camera_group (
  m_camera_group_id INTEGER PRIMARY KEY AUTOINCREMENT,
  m_camera_group_name TEXT,
  m_camera_group_color TEXT,
  m_camera_group_position TEXT NOT NULL DEFAULT '0,0,0',
  m_camera_group_icon_type INTEGER NOT NULL DEFAULT 0,
  m_camera_id INTEGER,
  m_category_id INTEGER
);

CREATE TABLE m_preset_group (
  m_preset_group_id INTEGER PRIMARY KEY AUTOINCREMENT,
  m_preset_group_name TEXT,
  m_preset_group_color TEXT,
  m_preset_group_position TEXT NOT NULL DEFAULT '0,0,0',
  m_preset_group_thumbnail TEXT,
  m_category_id INTEGER
);

CREATE TABLE m_preset_group_preset (
  m_preset_group_preset_id INTEGER PRIMARY KEY AUTOINCREMENT,
  m_preset_group_id INTEGER,
  m_camera_id INTEGER,
  m_preset_index INTEGER
);

CREATE TABLE m_face_recognition (
  m_face_recognition_id INTEGER PRIMARY KEY AUTOINCREMENT,
  target_name TEXT,
  face_contents TEXT
);

CREATE TABLE m_scene_file (
  scene_file_name TEXT PRIMARY KEY,
  contents TEXT
);

CREATE TABLE m_camera_joystick (
  m_camera_joystick_id INTEGER PRIMARY KEY AUTOINCREMENT,
  zoom_control INTEGER NOT NULL DEFAULT 0,
  joystick_name TEXT,
  joystick_id TEXT,
  usb_number TEXT,
  m_camera_id INTEGER
);

CREATE TABLE m_shortcut (
  keyboard TEXT,
  joystick INTEGER,
  sdi_router_address TEXT,
  usb_video_device TEXT,
  usb_video_resolution INTEGER,
  usb_video_frame_reate INTEGER
);

-- start rows
INSERT INTO m_version (id, version, encryption) VALUES (1, 1, 0);
INSERT INTO m_control (host_name, port_no, description) VALUES ('127.0.0.1', 9000, 'TrackingControl');
INSERT INTO m_user_authority (m_user_authority_id, authority_level) VALUES (1, 0);
INSERT INTO m_user_authority (m_user_authority_id, authority_level) VALUES (2, 1);
INSERT INTO m_shortcut (keyboard, joystick, sdi_router_address, usb_video_device, usb_video_resolution, usb_video_frame_reate) VALUES ('', 2, '127.0.0.1', '', 0, 0);
INSERT INTO m_rp_camera (camera_id, camera_ip, http_port_no, rcv_port_no) VALUES (1, '127.0.0.1', 80, 10000);
